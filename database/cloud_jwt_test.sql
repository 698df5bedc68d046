-- (Re)creates the PostgreSQL database that CloudJwtContext connects to.
-- Run as the postgres superuser: su postgres -c 'psql -v ON_ERROR_STOP=1' < database/cloud_jwt_test.sql
DROP DATABASE IF EXISTS cloud_jwt_test WITH (FORCE);
DROP ROLE IF EXISTS admin;
CREATE ROLE admin LOGIN PASSWORD '<DB_PASSWORD>';
CREATE DATABASE cloud_jwt_test OWNER admin;

\connect cloud_jwt_test
SET ROLE admin;

CREATE TABLE api (
    api_pk integer CONSTRAINT api_pkey PRIMARY KEY,
    clef_secrete varchar(255) NOT NULL
);

CREATE TABLE consommateur (
    consommateur_pk integer CONSTRAINT consommateur_pkey PRIMARY KEY,
    clef_secrete varchar(255) NOT NULL
);

CREATE TABLE ca_consommateur_api (
    ca_pk_consommateur_fk integer NOT NULL CONSTRAINT ca_pk_consommateur_fk REFERENCES consommateur,
    ca_pk_api_fk integer NOT NULL CONSTRAINT ca_pk_api_fk REFERENCES api,
    CONSTRAINT ca_consommateur_api_pk PRIMARY KEY (ca_pk_consommateur_fk, ca_pk_api_fk)
);

CREATE TABLE jeton (
    jeton_pk serial CONSTRAINT jeton_pkey PRIMARY KEY,
    jwt text NOT NULL,
    revoque boolean NOT NULL,
    date_generation_jwt timestamp with time zone NOT NULL,
    date_ajout timestamp with time zone NOT NULL,
    date_maj timestamp with time zone NOT NULL
);
